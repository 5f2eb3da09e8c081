-- Esquema de Caltanix en PostgreSQL (en lugar de la base SQL Server original).
CREATE TABLE tipo_usuario (
    id_tipo_usuario int PRIMARY KEY,
    descripcion varchar(50)
);

CREATE TABLE persona (
    id_persona int PRIMARY KEY,
    identificacion varchar(20),
    nombre varchar(100),
    apellido varchar(100),
    email varchar(100),
    telefono varchar(20),
    direccion varchar(200),
    imagen varchar(200)
);

CREATE TABLE usuario (
    id_usuario int PRIMARY KEY,
    nombre_usuario varchar(50),
    contrasena bytea,
    tipo_usuario int,
    estado varchar(1),
    persona int NOT NULL
);

CREATE TABLE producto (
    id_producto int PRIMARY KEY,
    nombre varchar(100),
    cantidad int,
    precio numeric(18,2),
    tipo_producto varchar(20),
    estado varchar(1)
);

CREATE TABLE evento (
    id_evento int PRIMARY KEY,
    id_usuario int NOT NULL,
    descripcion varchar(200),
    tipo_evento varchar(20),
    fecha_creacion timestamp,
    fecha_desde timestamp,
    fecha_fin timestamp,
    estado varchar(1)
);

CREATE TABLE menu (
    id_menu int PRIMARY KEY,
    id_sub_menu int,
    nombre varchar(50),
    direccion varchar(100),
    estado varchar(1)
);

CREATE TABLE menu_x_tipo_usuario (
    id_menu int,
    tipo_usuario int,
    visible boolean NOT NULL,
    PRIMARY KEY (id_menu, tipo_usuario)
);

CREATE TABLE documento_cab (
    id_doc_cab int PRIMARY KEY,
    cod_documento varchar(20),
    tipo_doc varchar(5),
    fecha timestamp,
    cliente int,
    descripcion varchar(200),
    sub_total numeric(18,2),
    descuento numeric(18,2),
    iva numeric(18,2),
    total numeric(18,2),
    estado varchar(1),
    fecha_creacion timestamp,
    fecha_modificacion timestamp,
    usuario_crea int,
    usuario_modifica int
);

CREATE TABLE documento_det (
    id_doc_cab int,
    id_doc_det int,
    id_producto int NOT NULL,
    precio numeric(18,2),
    PRIMARY KEY (id_doc_cab, id_doc_det)
);

INSERT INTO tipo_usuario VALUES (1, 'Administrador'), (2, 'Vendedor'), (3, 'Cliente');
INSERT INTO persona VALUES (1, '0000000001', 'Admin', 'Caltanix', 'admin@caltanix.local', '', '', NULL);
INSERT INTO usuario VALUES (1, 'admin', convert_to('admin', 'UTF8'), 1, 'A', 1);
INSERT INTO menu VALUES (1, NULL, 'Cotizaciones', '/doc/index', 'A');
INSERT INTO menu_x_tipo_usuario VALUES (1, 1, true);
